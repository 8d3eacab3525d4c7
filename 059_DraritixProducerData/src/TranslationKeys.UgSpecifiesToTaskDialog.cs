/*
 * Exposes a set of read-only string properties. Each one passes its own constant identifier to
 * Accessors.EmbeddedStringReader.ReadString and returns whatever that call gives back. The class
 * has no fields or state of its own, so the properties need no setup and can be read in any order,
 * any number of times. Nothing here stores a result, so every read calls the reader again. The
 * identifiers rise strictly from each property to the next in the order written, and that order
 * follows the alphabetical order of the property names.
 */
namespace Draritix.Producer.Data
{

/// <summary>
/// Implements Draritix.Data.ITranslationKeys, so every member the interface declares must be here
/// with the same name and type. Renaming a property or removing one breaks the build, and so does
/// any caller that binds to the interface. Each property only maps its name to a fixed numeric
/// identifier. The wording itself lives in the embedded string store.
/// </summary>
public partial class TranslationKeys : Draritix.Data.ITranslationKeys
{

  /// <summary>
  /// Each property is public and matches its interface member by exact name, so it answers calls
  /// made through the interface and calls made on the class itself alike. The literal in the getter
  /// is the only link between a name and its text. Changing that literal points the name at a
  /// different entry without any build error.
  /// </summary>
  public string fenladex_ug_specifies_the_insets_around_the_label {get {return Accessors.EmbeddedStringReader.ReadString(490070);}}

  /// <summary>
  /// Identifiers must stay unique across properties. If two properties shared a literal they would
  /// return the same text, and nothing in this code would notice.
  /// </summary>
  public string fenladex_ug_specifies_the_logical_row_separator_when_copying_to_the_clipboard {get {return Accessors.EmbeddedStringReader.ReadString(490175);}}

  /// <summary>
  /// The getter passes its literal on unchecked. A new key therefore needs an identifier the string
  /// store actually holds, and it should be placed by name, following the ordering kept here.
  /// </summary>
  public string fenladex_ug_specifies_the_minimum_row_height {get {return Accessors.EmbeddedStringReader.ReadString(490337);}}

  public string fenladex_ug_specifies_the_order_in_which_cells_are_tabbed {get {return Accessors.EmbeddedStringReader.ReadString(490432);}}

  public string fenladex_ug_specifies_where_the_column_labels_are_displayed {get {return Accessors.EmbeddedStringReader.ReadString(490553);}}

  public string fenladex_ug_specifies_where_the_label_is_displayed {get {return Accessors.EmbeddedStringReader.ReadString(490678);}}

  /// <summary>
  /// These three calculating-message keys each have their own identifier, so the general, cell and
  /// summary forms can be worded apart. Editing one literal changes only that property.
  /// </summary>
  public string fenladex_ug_specifies_whether_a_calculating_message_is_shown {get {return Accessors.EmbeddedStringReader.ReadString(490785);}}

  public string fenladex_ug_specifies_whether_a_calculating_message_is_shown_in_cells {get {return Accessors.EmbeddedStringReader.ReadString(490912);}}

  public string fenladex_ug_specifies_whether_a_calculating_message_is_shown_in_summaries {get {return Accessors.EmbeddedStringReader.ReadString(491058);}}

  public string fenladex_ug_specifies_whether_ink_editor_buttons_get_shown_in_cells {get {return Accessors.EmbeddedStringReader.ReadString(491212);}}

  public string fenladex_ug_specifies_whether_the_row_selectors_of_empty_rows_are_displayed {get {return Accessors.EmbeddedStringReader.ReadString(491354);}}

  public string fenladex_ug_specifies_whether_the_user_is_allowed_to_fix_or_unfix_headers {get {return Accessors.EmbeddedStringReader.ReadString(491512);}}

  public string fenladex_ug_specifies_whether_to_exclude_the_column_from_the_column_chooser {get {return Accessors.EmbeddedStringReader.ReadString(491666);}}

  /// <summary>
  /// A property's name length has no effect on the lookup. Only the literal passed to the reader
  /// decides which text comes back.
  /// </summary>
  public string fenladex_ug_specifies_whether_to_fill_the_empty_area_after_the_last_row_with_empty_rows {get {return Accessors.EmbeddedStringReader.ReadString(491824);}}

  public string fenladex_ug_specifies_whether_to_ignore_multi_cell_operations_on_cells_of_this_column {get {return Accessors.EmbeddedStringReader.ReadString(492006);}}

  public string fenladex_ug_specifies_whether_to_invalidate_the_cell_when_the_mouse_enters_or_leaves_it {get {return Accessors.EmbeddedStringReader.ReadString(492184);}}

  public string fenladex_ug_specifies_whether_to_merge_cells_based_on_their_values_or_display_text {get {return Accessors.EmbeddedStringReader.ReadString(492366);}}

  public string fenladex_ug_specifies_whether_to_position_the_contents_of_a_merged_cell {get {return Accessors.EmbeddedStringReader.ReadString(492538);}}

  public string fenladex_ug_specifies_whether_to_stop_scrolling_further_down_once_the_last_row_becomes_visible {get {return Accessors.EmbeddedStringReader.ReadString(492688);}}

  public string fenladex_ug_specifies_whether_to_use_the_editors_mask_related_settings_instead_of_columns_mask_related_settings {get {return Accessors.EmbeddedStringReader.ReadString(492884);}}

  /// <summary>
  /// The spell-checker keys sit in the same sequence as the grid keys and are read the same way,
  /// through one shared reader call per access.
  /// </summary>
  public string fenladex_ug_spellcheckercontextsubmenuitem_moresuggestions {get {return Accessors.EmbeddedStringReader.ReadString(493114);}}

  public string fenladex_ug_spellcheckersettingstostringliteral {get {return Accessors.EmbeddedStringReader.ReadString(493237);}}

  /// <summary>
  /// The _1 and _2 suffixes are part of the interface member names. They map to two distinct
  /// identifiers, so the two properties can return different text.
  /// </summary>
  public string fenladex_ug_spelloptionstostringliteral_1 {get {return Accessors.EmbeddedStringReader.ReadString(493338);}}

  public string fenladex_ug_spelloptionstostringliteral_2 {get {return Accessors.EmbeddedStringReader.ReadString(493427);}}

  /// <summary>
  /// The time-zone keys are spread through the block by alphabetical position rather than grouped
  /// together, and their identifiers follow that placement.
  /// </summary>
  public string fenladex_ug_sri_lanka_standard_time {get {return Accessors.EmbeddedStringReader.ReadString(493516);}}

  public string fenladex_ug_startdateoutofview {get {return Accessors.EmbeddedStringReader.ReadString(493593);}}

  public string fenladex_ug_starts_with {get {return Accessors.EmbeddedStringReader.ReadString(493660);}}

  public string fenladex_ug_statusbar_dynamiczoom_instructions {get {return Accessors.EmbeddedStringReader.ReadString(493713);}}

  public string fenladex_ug_statusbar_hand_instructions {get {return Accessors.EmbeddedStringReader.ReadString(493812);}}

  public string fenladex_ug_statusbar_page_x_of_x {get {return Accessors.EmbeddedStringReader.ReadString(493897);}}

  public string fenladex_ug_statusbar_snapshot_instructions {get {return Accessors.EmbeddedStringReader.ReadString(493970);}}

  public string fenladex_ug_statusbar_zoomin_instructions {get {return Accessors.EmbeddedStringReader.ReadString(494063);}}

  public string fenladex_ug_statusbar_zoomout_instructions {get {return Accessors.EmbeddedStringReader.ReadString(494152);}}

  /// <summary>
  /// The sum and sum_desc keys are independent entries with consecutive identifiers in this block.
  /// Changing one leaves the other as it was.
  /// </summary>
  public string fenladex_ug_sum {get {return Accessors.EmbeddedStringReader.ReadString(494243);}}

  public string fenladex_ug_sum_desc {get {return Accessors.EmbeddedStringReader.ReadString(494280);}}

  public string fenladex_ug_summaries_forbandheader_scrolltipfield {get {return Accessors.EmbeddedStringReader.ReadString(494327);}}

  public string fenladex_ug_summaries_for_cbngbr {get {return Accessors.EmbeddedStringReader.ReadString(494434);}}

  public string fenladex_ug_summaries_forgroupbyrowvalue {get {return Accessors.EmbeddedStringReader.ReadString(494505);}}

  public string fenladex_ug_summary_button_image_shown_on_the_column_headers_with_summaries_enabled {get {return Accessors.EmbeddedStringReader.ReadString(494592);}}

  /// <summary>
  /// Each summary dialog entry comes as a pair: the plain key, then its _accessibledescription key
  /// with the next identifier in the sequence. Renaming or renumbering one of the pair does not
  /// touch the other.
  /// </summary>
  public string fenladex_ug_summarydialogaverage {get {return Accessors.EmbeddedStringReader.ReadString(494766);}}

  public string fenladex_ug_summarydialogaverage_accessibledescription {get {return Accessors.EmbeddedStringReader.ReadString(494837);}}

  /// <summary>
  /// The Cancel and OK keys for the summary dialog are separate from the task dialog's btncancel
  /// and btnok keys further down. Changing one set has no effect on the other.
  /// </summary>
  public string fenladex_ug_summarydialog_button_cancel {get {return Accessors.EmbeddedStringReader.ReadString(494952);}}

  public string fenladex_ug_summarydialog_button_ok {get {return Accessors.EmbeddedStringReader.ReadString(495037);}}

  public string fenladex_ug_summarydialogcount {get {return Accessors.EmbeddedStringReader.ReadString(495114);}}

  public string fenladex_ug_summarydialogcount_accessibledescription {get {return Accessors.EmbeddedStringReader.ReadString(495181);}}

  public string fenladex_ug_summarydialogmaximum {get {return Accessors.EmbeddedStringReader.ReadString(495292);}}

  public string fenladex_ug_summarydialogmaximum_accessibledescription {get {return Accessors.EmbeddedStringReader.ReadString(495363);}}

  public string fenladex_ug_summarydialogminimum {get {return Accessors.EmbeddedStringReader.ReadString(495478);}}

  public string fenladex_ug_summarydialogminimum_accessibledescription {get {return Accessors.EmbeddedStringReader.ReadString(495549);}}

  public string fenladex_ug_summarydialognone {get {return Accessors.EmbeddedStringReader.ReadString(495664);}}

  public string fenladex_ug_summarydialognone_accessibledescription {get {return Accessors.EmbeddedStringReader.ReadString(495729);}}

  public string fenladex_ug_summarydialogsum {get {return Accessors.EmbeddedStringReader.ReadString(495838);}}

  public string fenladex_ug_summarydialogsum_accessibledescription {get {return Accessors.EmbeddedStringReader.ReadString(495901);}}

  /// <summary>
  /// The three summary footer caption keys are looked up independently. Nothing here links them or
  /// falls back from one to another.
  /// </summary>
  public string fenladex_ug_summaryfootercaption_childbandnongroupbyrows {get {return Accessors.EmbeddedStringReader.ReadString(496008);}}

  public string fenladex_ug_summaryfootercaption_groupbychildrows {get {return Accessors.EmbeddedStringReader.ReadString(496127);}}

  public string fenladex_ug_summaryfootercaption_rootrows {get {return Accessors.EmbeddedStringReader.ReadString(496232);}}

  /// <summary>
  /// These summary task exception keys return plain strings. Any formatting or substitution happens
  /// wherever the caller uses the text, not in this getter.
  /// </summary>
  public string fenladex_ug_summarytaskexception_cannotchangetime {get {return Accessors.EmbeddedStringReader.ReadString(496321);}}

  public string fenladex_ug_summarytaskexception_cannotsetpercentcomplete {get {return Accessors.EmbeddedStringReader.ReadString(496426);}}

  public string fenladex_ug_summarytaskexception_constraintinvalidforsummary {get {return Accessors.EmbeddedStringReader.ReadString(496547);}}

  /// <summary>
  /// The summarytype keys are separate entries from the summarydialog keys above, even where the
  /// names suggest similar meanings. Each pair can be changed on its own.
  /// </summary>
  public string fenladex_ug_summarytypeaverage {get {return Accessors.EmbeddedStringReader.ReadString(496674);}}

  public string fenladex_ug_summarytypecount {get {return Accessors.EmbeddedStringReader.ReadString(496741);}}

  public string fenladex_ug_summarytypecustom {get {return Accessors.EmbeddedStringReader.ReadString(496804);}}

  public string fenladex_ug_summarytypemaximum {get {return Accessors.EmbeddedStringReader.ReadString(496869);}}

  public string fenladex_ug_summarytypeminimum {get {return Accessors.EmbeddedStringReader.ReadString(496936);}}

  public string fenladex_ug_summarytypesum {get {return Accessors.EmbeddedStringReader.ReadString(497003);}}

  public string fenladex_ug_summaryvalueinvaliddisplayformat {get {return Accessors.EmbeddedStringReader.ReadString(497062);}}

  /// <summary>
  /// Like the other standard_time keys, this one does nothing special. It maps a fixed identifier
  /// to its stored text.
  /// </summary>
  public string fenladex_ug_syria_standard_time {get {return Accessors.EmbeddedStringReader.ReadString(497157);}}

  public string fenladex_ug_systemsound_displayname_asterisk {get {return Accessors.EmbeddedStringReader.ReadString(497226);}}

  public string fenladex_ug_systemsound_displayname_beep {get {return Accessors.EmbeddedStringReader.ReadString(497321);}}

  public string fenladex_ug_systemsound_displayname_exclamation {get {return Accessors.EmbeddedStringReader.ReadString(497408);}}

  public string fenladex_ug_systemsound_displayname_hand {get {return Accessors.EmbeddedStringReader.ReadString(497509);}}

  public string fenladex_ug_systemsound_displayname_question {get {return Accessors.EmbeddedStringReader.ReadString(497596);}}

  public string fenladex_ug_taipei_standard_time {get {return Accessors.EmbeddedStringReader.ReadString(497691);}}

  /// <summary>
  /// Each task constraint display text key has its own identifier, so one constraint can be
  /// reworded without touching the rest.
  /// </summary>
  public string fenladex_ug_taskconstraint_aslateaspossible_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(497762);}}

  public string fenladex_ug_taskconstraint_assoonaspossible_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(497879);}}

  public string fenladex_ug_taskconstraint_finishnoearlierthan_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(497996);}}

  public string fenladex_ug_taskconstraint_finishnolaterthan_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(498119);}}

  public string fenladex_ug_taskconstraint_mustfinishon_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(498238);}}

  public string fenladex_ug_taskconstraint_muststarton_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(498347);}}

  public string fenladex_ug_taskconstraint_startnoearlierthan_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(498454);}}

  public string fenladex_ug_taskconstraint_startnolaterthan_displaytext {get {return Accessors.EmbeddedStringReader.ReadString(498575);}}

  /// <summary>
  /// The three dependency-conflict keys, for constraint, dependency and summary, are separate
  /// lookups. A caller picks among them by property, not by any shared identifier.
  /// </summary>
  public string fenladex_ug_taskconstraintviolation_dependencyconflict_constraint {get {return Accessors.EmbeddedStringReader.ReadString(498692);}}

  public string fenladex_ug_taskconstraintviolation_dependencyconflict_dependency {get {return Accessors.EmbeddedStringReader.ReadString(498830);}}

  public string fenladex_ug_taskconstraintviolation_dependencyconflict_summary {get {return Accessors.EmbeddedStringReader.ReadString(498968);}}

  /// <summary>
  /// The message-box title key is fetched on its own. Nothing in this getter joins it to the
  /// violation texts around it.
  /// </summary>
  public string fenladex_ug_taskconstraintviolation_messageboxtitle {get {return Accessors.EmbeddedStringReader.ReadString(499100);}}

  public string fenladex_ug_taskconstraintviolation_startdatetimeconflict {get {return Accessors.EmbeddedStringReader.ReadString(499209);}}

  public string fenladex_ug_taskconstraintviolation_startdatetimeprecedesprojectstartdate {get {return Accessors.EmbeddedStringReader.ReadString(499330);}}

  public string fenladex_ug_taskconstraintviolation_subtaskconflict {get {return Accessors.EmbeddedStringReader.ReadString(499484);}}

  public string fenladex_ug_taskconstraintviolation_summaryconflict {get {return Accessors.EmbeddedStringReader.ReadString(499593);}}

  /// <summary>
  /// The task dependency collection exception keys return the stored text only. No argument is
  /// passed to the reader apart from the identifier.
  /// </summary>
  public string fenladex_ug_taskdependenciescollection_exception_duplicate {get {return Accessors.EmbeddedStringReader.ReadString(499702);}}

  public string fenladex_ug_taskdependenciescollection_exception_parsefailed {get {return Accessors.EmbeddedStringReader.ReadString(499825);}}

  /// <summary>
  /// Each task dependency exception key is a separate read, so the same reader call runs once for
  /// every access, however often the caller asks.
  /// </summary>
  public string fenladex_ug_taskdependencyexception_cannotindent {get {return Accessors.EmbeddedStringReader.ReadString(499952);}}

  public string fenladex_ug_taskdependencyexception_cannotlinkself {get {return Accessors.EmbeddedStringReader.ReadString(500055);}}

  public string fenladex_ug_taskdependencyexception_cannotlinksubtask {get {return Accessors.EmbeddedStringReader.ReadString(500162);}}

  public string fenladex_ug_taskdependencyexception_cannotoutdent {get {return Accessors.EmbeddedStringReader.ReadString(500275);}}

  public string fenladex_ug_taskdependencyexception_circularreference {get {return Accessors.EmbeddedStringReader.ReadString(500380);}}

  public string fenladex_ug_taskdependencyexception_invalidforsummary {get {return Accessors.EmbeddedStringReader.ReadString(500493);}}

  public string fenladex_ug_taskdependencyexception_parseerror {get {return Accessors.EmbeddedStringReader.ReadString(500606);}}

  /// <summary>
  /// The long and short display texts for each dependency type are separate keys. Changing the long
  /// form of one type does not change its short form.
  /// </summary>
  public string fenladex_ug_taskdependencytype_finishtofinish_displaytext_long {get {return Accessors.EmbeddedStringReader.ReadString(500705);}}

  public string fenladex_ug_taskdependencytype_finishtofinish_displaytext_short {get {return Accessors.EmbeddedStringReader.ReadString(500837);}}

  public string fenladex_ug_taskdependencytype_finishtostart_displaytext_long {get {return Accessors.EmbeddedStringReader.ReadString(500971);}}

  /// <summary>
  /// The short forms come straight after their long forms, so the identifiers alternate between
  /// long and short across the four dependency types.
  /// </summary>
  public string fenladex_ug_taskdependencytype_finishtostart_displaytext_short {get {return Accessors.EmbeddedStringReader.ReadString(501101);}}

  public string fenladex_ug_taskdependencytype_starttofinish_displaytext_long {get {return Accessors.EmbeddedStringReader.ReadString(501233);}}

  public string fenladex_ug_taskdependencytype_starttofinish_displaytext_short {get {return Accessors.EmbeddedStringReader.ReadString(501363);}}

  public string fenladex_ug_taskdependencytype_starttostart_displaytext_long {get {return Accessors.EmbeddedStringReader.ReadString(501495);}}

  public string fenladex_ug_taskdependencytype_starttostart_displaytext_short {get {return Accessors.EmbeddedStringReader.ReadString(501622);}}

  /// <summary>
  /// The task dialog keys run to the end of the block and are read the same way as the keys before
  /// them.
  /// </summary>
  public string fenladex_ug_taskdialog_advancedtab {get {return Accessors.EmbeddedStringReader.ReadString(501752);}}

  public string fenladex_ug_taskdialog_btncancel {get {return Accessors.EmbeddedStringReader.ReadString(501827);}}

  public string fenladex_ug_taskdialog_btnok {get {return Accessors.EmbeddedStringReader.ReadString(501898);}}

  /// <summary>
  /// The null-error keys, such as calendarinfonullerror, nullownererror and projectnullerror, are
  /// simply looked up here. Checking for null is up to whatever code uses the text.
  /// </summary>
  public string fenladex_ug_taskdialog_calendarinfonullerror {get {return Accessors.EmbeddedStringReader.ReadString(501961);}}

  public string fenladex_ug_taskdialog_errortitle {get {return Accessors.EmbeddedStringReader.ReadString(502056);}}

  public string fenladex_ug_taskdialog_generaltab {get {return Accessors.EmbeddedStringReader.ReadString(502129);}}

  public string fenladex_ug_taskdialog_invalidownererror {get {return Accessors.EmbeddedStringReader.ReadString(502202);}}

  public string fenladex_ug_taskdialog_invalidresourcenameerror {get {return Accessors.EmbeddedStringReader.ReadString(502289);}}

  public string fenladex_ug_taskdialog_invalidrownumbererror {get {return Accessors.EmbeddedStringReader.ReadString(502390);}}

  public string fenladex_ug_taskdialog_invalidtabkeyerror {get {return Accessors.EmbeddedStringReader.ReadString(502485);}}

  /// <summary>
  /// Member names here must match the interface character for character, as written. Any change to
  /// a name must be made in both places together.
  /// </summary>
  public string fenladex_ug_taskdialog_invalidtaskcontraint {get {return Accessors.EmbeddedStringReader.ReadString(502574);}}

  public string fenladex_ug_taskdialog_invalidtaskdependencytypeerror {get {return Accessors.EmbeddedStringReader.ReadString(502667);}}

  public string fenladex_ug_taskdialog_invalidtasknameerror {get {return Accessors.EmbeddedStringReader.ReadString(502780);}}

  /// <summary>
  /// This combined task-name-or-row-number key is a distinct entry from the separate task name and
  /// row number error keys above it.
  /// </summary>
  public string fenladex_ug_taskdialog_invalidtasknameorrownumber {get {return Accessors.EmbeddedStringReader.ReadString(502873);}}

  /// <summary>
  /// The lbl-prefixed keys are independent lookups. Their order here follows the names
  /// alphabetically, not any layout order a caller might use.
  /// </summary>
  public string fenladex_ug_taskdialog_lblconstraintdate {get {return Accessors.EmbeddedStringReader.ReadString(502978);}}

  public string fenladex_ug_taskdialog_lblconstrainttask {get {return Accessors.EmbeddedStringReader.ReadString(503065);}}

  public string fenladex_ug_taskdialog_lblconstrainttype {get {return Accessors.EmbeddedStringReader.ReadString(503152);}}

  public string fenladex_ug_taskdialog_lbldates {get {return Accessors.EmbeddedStringReader.ReadString(503239);}}

  public string fenladex_ug_taskdialog_lbldeadline {get {return Accessors.EmbeddedStringReader.ReadString(503308);}}

  public string fenladex_ug_taskdialog_lblduration {get {return Accessors.EmbeddedStringReader.ReadString(503383);}}

  public string fenladex_ug_taskdialog_lblenddate {get {return Accessors.EmbeddedStringReader.ReadString(503458);}}

  public string fenladex_ug_taskdialog_lblmilestone {get {return Accessors.EmbeddedStringReader.ReadString(503531);}}

  public string fenladex_ug_taskdialog_lblname {get {return Accessors.EmbeddedStringReader.ReadString(503608);}}

  public string fenladex_ug_taskdialog_lblnotes {get {return Accessors.EmbeddedStringReader.ReadString(503675);}}

  public string fenladex_ug_taskdialog_lblprecentagecomplete {get {return Accessors.EmbeddedStringReader.ReadString(503744);}}

  public string fenladex_ug_taskdialog_lblpredecessors {get {return Accessors.EmbeddedStringReader.ReadString(503839);}}

  public string fenladex_ug_taskdialog_lblresources {get {return Accessors.EmbeddedStringReader.ReadString(503922);}}

  public string fenladex_ug_taskdialog_lblstartdate {get {return Accessors.EmbeddedStringReader.ReadString(503999);}}

  public string fenladex_ug_taskdialog_notestab {get {return Accessors.EmbeddedStringReader.ReadString(504076);}}

  public string fenladex_ug_taskdialog_nullownererror {get {return Accessors.EmbeddedStringReader.ReadString(504145);}}

  /// <summary>
  /// This key is returned as plain text like every other. Any meaning a caller gives its content is
  /// applied outside this getter.
  /// </summary>
  public string fenladex_ug_taskdialog_numericeditordurationmaskdays {get {return Accessors.EmbeddedStringReader.ReadString(504226);}}

  public string fenladex_ug_taskdialog_predecessorstab {get {return Accessors.EmbeddedStringReader.ReadString(504337);}}

  public string fenladex_ug_taskdialog_projectnullerror {get {return Accessors.EmbeddedStringReader.ReadString(504420);}}

  public string fenladex_ug_taskdialog_resourcenamecaption {get {return Accessors.EmbeddedStringReader.ReadString(504505);}}

  /// <summary>
  /// This is the last property in the block, and it carries the highest identifier in the block. A
  /// key added after it by name would need a higher identifier to keep the sequence rising.
  /// </summary>
  public string fenladex_ug_taskdialog_resourcestab {get {return Accessors.EmbeddedStringReader.ReadString(504596);}}

}
}
