/*
 * Exposes a set of read-only text properties for the ITranslationKeys interface, each of which
 * returns whatever EmbeddedStringReader.ReadString gives back for one fixed integer literal. The
 * class holds no field or cache, so every get makes a fresh ReadString call and passes its result
 * through unchanged, with no null check, trimming or error handling. Callers pick a property by
 * name, the name fixes the number, and the number fixes which text comes back. The literals in
 * this listing rise strictly from top to bottom, so no two properties here share a number.
 */
using Draritix.Data;
using Accessors;

namespace Draritix.Producer.Data {
	#region Class TranslationKeys

	public partial class TranslationKeys : ITranslationKeys {
		#region ITranslationKeys Members

		/// <summary>
		/// Reading this property calls ReadString(476360) and returns that result as is. The getter
		/// takes no arguments and there is no setter, so callers can only read. Any exception
		/// ReadString throws reaches the caller, because nothing here catches it.
		/// </summary>
		public string fenladex_ug_returns_or_sets_a_value_that_determines_the_border_style_of_template_add_rows {
			get { return EmbeddedStringReader.ReadString(476360); }
		}
		/// <summary>
		/// The property name is what callers and the interface depend on, while 476546 alone
		/// decides which text is read. Renaming the property breaks the implicit ITranslationKeys
		/// implementation at compile time. Changing the literal compiles fine but makes the getter
		/// pass a different number to ReadString.
		/// </summary>
		public string fenladex_ug_returns_or_sets_a_value_that_determines_which_part_of_the_grids_interface_may_be_used_to_resize_columns {
			get { return EmbeddedStringReader.ReadString(476546); }
		}
		/// <summary>
		/// This name and the next differ only by the words or_group, yet they pass different
		/// literals (476784 and 476873). Reading one never touches the other's number.
		/// </summary>
		public string fenladex_ug_returns_the_associated_column {
			get { return EmbeddedStringReader.ReadString(476784); }
		}
		public string fenladex_ug_returns_the_associated_column_or_group {
			get { return EmbeddedStringReader.ReadString(476873); }
		}
		/// <summary>
		/// The length of a property name has no effect on its literal; this long name is just
		/// another key mapped to one number, 476980.
		/// </summary>
		public string fenladex_ug_returns_the_associated_group_or_null_if_this_rowlayoutcolumninfo_is_associated_with_a_column {
			get { return EmbeddedStringReader.ReadString(476980); }
		}
		public string fenladex_ug_returns_the_parent_group {
			get { return EmbeddedStringReader.ReadString(477196); }
		}
		/// <summary>
		/// Time zone keys sit among the grid keys here because the listing follows the names.
		/// Romance falls between returns and rowfilter, and russian at 481450 falls after
		/// rowfilterregexexception.
		/// </summary>
		public string fenladex_ug_romance_standard_time {
			get { return EmbeddedStringReader.ReadString(477275); }
		}
		/// <summary>
		/// The row filter dialog item keys each read their own number: blanks 477348, dbnull
		/// 477429, emptytext 477510. Similar wording in the names does not link their texts.
		/// </summary>
		public string fenladex_ug_rowfilterdialogblanksitem {
			get { return EmbeddedStringReader.ReadString(477348); }
		}
		public string fenladex_ug_rowfilterdialogdbnullitem {
			get { return EmbeddedStringReader.ReadString(477429); }
		}
		public string fenladex_ug_rowfilterdialogemptytextitem {
			get { return EmbeddedStringReader.ReadString(477510); }
		}
		/// <summary>
		/// The three dialog column caption keys (filter, operand, operator) are independent members
		/// with literals 477597, 477704 and 477813, read in no fixed order or combination.
		/// </summary>
		public string fenladex_ug_rowfilterdialogfiltercolumncaptiontext {
			get { return EmbeddedStringReader.ReadString(477597); }
		}
		public string fenladex_ug_rowfilterdialogoperandcolumncaptiontext {
			get { return EmbeddedStringReader.ReadString(477704); }
		}
		public string fenladex_ug_rowfilterdialogoperatorcolumncaptiontext {
			get { return EmbeddedStringReader.ReadString(477813); }
		}
		/// <summary>
		/// The row filter dropdown item keys run from 477924 through 478946 in name order. Each
		/// getter call reads exactly one of them.
		/// </summary>
		public string fenladex_ug_rowfilterdropdownallitem {
			get { return EmbeddedStringReader.ReadString(477924); }
		}
		public string fenladex_ug_rowfilterdropdownblanksitem {
			get { return EmbeddedStringReader.ReadString(478003); }
		}
		public string fenladex_ug_rowfilterdropdowncustomitem {
			get { return EmbeddedStringReader.ReadString(478088); }
		}
		/// <summary>
		/// This property and fenladex_ug_rowfilterdropdown_operator_equals below are separate members
		/// with separate numbers (478173 and 479774). Changing one text does not change the other.
		/// </summary>
		public string fenladex_ug_rowfilterdropdownequals {
			get { return EmbeddedStringReader.ReadString(478173); }
		}
		public string fenladex_ug_rowfilterdropdownerrorsitem {
			get { return EmbeddedStringReader.ReadString(478250); }
		}
		/// <summary>
		/// The comparison keys without the operator word, such as greaterthan at 478335, are a
		/// separate set from the operator_ keys further down. greaterthan here and
		/// operator_greaterthan at 479871 pass different numbers.
		/// </summary>
		public string fenladex_ug_rowfilterdropdowngreaterthan {
			get { return EmbeddedStringReader.ReadString(478335); }
		}
		public string fenladex_ug_rowfilterdropdowngreaterthanorequalto {
			get { return EmbeddedStringReader.ReadString(478422); }
		}
		public string fenladex_ug_rowfilterdropdownlessthan {
			get { return EmbeddedStringReader.ReadString(478527); }
		}
		public string fenladex_ug_rowfilterdropdownlessthanorequalto {
			get { return EmbeddedStringReader.ReadString(478608); }
		}
		public string fenladex_ug_rowfilterdropdownlike {
			get { return EmbeddedStringReader.ReadString(478707); }
		}
		public string fenladex_ug_rowfilterdropdownmatch {
			get { return EmbeddedStringReader.ReadString(478780); }
		}
		public string fenladex_ug_rowfilterdropdownnonblanksitem {
			get { return EmbeddedStringReader.ReadString(478855); }
		}
		public string fenladex_ug_rowfilterdropdownnonerrorsitem {
			get { return EmbeddedStringReader.ReadString(478946); }
		}
		public string fenladex_ug_rowfilterdropdownnotequals {
			get { return EmbeddedStringReader.ReadString(479037); }
		}
		/// <summary>
		/// The operator_ names come after rowfilterdropdownnotequals even though an underscore
		/// sorts before letters in ordinal order. The order in this listing matches the names read
		/// with underscores ignored, so dropdownoperator follows dropdownnotequals.
		/// </summary>
		public string fenladex_ug_rowfilterdropdown_operator_contains {
			get { return EmbeddedStringReader.ReadString(479120); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_doesnotcontain {
			get { return EmbeddedStringReader.ReadString(479221); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_doesnotendwith {
			get { return EmbeddedStringReader.ReadString(479334); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_doesnotmatch {
			get { return EmbeddedStringReader.ReadString(479447); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_doesnotstartwith {
			get { return EmbeddedStringReader.ReadString(479556); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_endswith {
			get { return EmbeddedStringReader.ReadString(479673); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_equals {
			get { return EmbeddedStringReader.ReadString(479774); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_greaterthan {
			get { return EmbeddedStringReader.ReadString(479871); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_greaterthanorequalto {
			get { return EmbeddedStringReader.ReadString(479978); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_lessthan {
			get { return EmbeddedStringReader.ReadString(480103); }
		}
		/// <summary>
		/// Less-than wording is spread over several members: rowfilterdropdownlessthanorequalto at
		/// 478608, this one at 480204, sign_less_than_or_equal_to at 483455 and
		/// smaller_than_or_equals at 483731. Each reads its own number.
		/// </summary>
		public string fenladex_ug_rowfilterdropdown_operator_lessthanorequalto {
			get { return EmbeddedStringReader.ReadString(480204); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_like {
			get { return EmbeddedStringReader.ReadString(480323); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_match {
			get { return EmbeddedStringReader.ReadString(480416); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_notequals {
			get { return EmbeddedStringReader.ReadString(480511); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_notlike {
			get { return EmbeddedStringReader.ReadString(480614); }
		}
		public string fenladex_ug_rowfilterdropdown_operator_startswith {
			get { return EmbeddedStringReader.ReadString(480713); }
		}
		/// <summary>
		/// The logical operator keys for and and or are only strings here. This getter returns text
		/// for 480818 and does not combine or evaluate any filter conditions.
		/// </summary>
		public string fenladex_ug_rowfilterlogicaloperator_and {
			get { return EmbeddedStringReader.ReadString(480818); }
		}
		public string fenladex_ug_rowfilterlogicaloperator_or {
			get { return EmbeddedStringReader.ReadString(480905); }
		}
		public string fenladex_ug_rowfilterpatterncaption {
			get { return EmbeddedStringReader.ReadString(480990); }
		}
		/// <summary>
		/// Pattern and regex message keys (481067 through 481373) are plain text lookups. The
		/// getters build no pattern and throw no error of their own.
		/// </summary>
		public string fenladex_ug_rowfilterpatternerror {
			get { return EmbeddedStringReader.ReadString(481067); }
		}
		public string fenladex_ug_rowfilterpatternexception {
			get { return EmbeddedStringReader.ReadString(481140); }
		}
		public string fenladex_ug_rowfilterregexerror {
			get { return EmbeddedStringReader.ReadString(481221); }
		}
		public string fenladex_ug_rowfilterregexerrorcaption {
			get { return EmbeddedStringReader.ReadString(481290); }
		}
		public string fenladex_ug_rowfilterregexexception {
			get { return EmbeddedStringReader.ReadString(481373); }
		}
		public string fenladex_ug_russian_standard_time {
			get { return EmbeddedStringReader.ReadString(481450); }
		}
		public string fenladex_ug_sa_eastern_standard_time {
			get { return EmbeddedStringReader.ReadString(481523); }
		}
		/// <summary>
		/// samoa sits between sa_eastern and sa_pacific, another case where the listing order
		/// treats names as if their underscores were removed.
		/// </summary>
		public string fenladex_ug_samoa_standard_time {
			get { return EmbeddedStringReader.ReadString(481602); }
		}
		public string fenladex_ug_sa_pacific_standard_time {
			get { return EmbeddedStringReader.ReadString(481671); }
		}
		public string fenladex_ug_sa_western_standard_time {
			get { return EmbeddedStringReader.ReadString(481750); }
		}
		/// <summary>
		/// The literal 481829 for scrolling_region comes right after the sa_western key at 481750,
		/// keeping the numbers rising along the listing.
		/// </summary>
		public string fenladex_ug_scrolling_region {
			get { return EmbeddedStringReader.ReadString(481829); }
		}
		public string fenladex_ug_se_asia_standard_time {
			get { return EmbeddedStringReader.ReadString(481892); }
		}
		public string fenladex_ug_select_a_catalog {
			get { return EmbeddedStringReader.ReadString(481965); }
		}
		public string fenladex_ug_select_a_cube {
			get { return EmbeddedStringReader.ReadString(482028); }
		}
		/// <summary>
		/// The caption and text keys for the deleting message are two members with separate
		/// literals, 482085 and 482239. Reading the caption does not fetch the text.
		/// </summary>
		public string fenladex_ug_selectedappointmentsdeletingeventargs_default_message_caption {
			get { return EmbeddedStringReader.ReadString(482085); }
		}
		public string fenladex_ug_selectedappointmentsdeletingeventargs_default_message_text {
			get { return EmbeddedStringReader.ReadString(482239); }
		}
		public string fenladex_ug_selecteddayrangecollectionempty {
			get { return EmbeddedStringReader.ReadString(482387); }
		}
		public string fenladex_ug_select_summaries {
			get { return EmbeddedStringReader.ReadString(482480); }
		}
		public string fenladex_ug_select_which_summary_information_to_display_for_the_column {
			get { return EmbeddedStringReader.ReadString(482543); }
		}
		public string fenladex_ug_selnodeedit {
			get { return EmbeddedStringReader.ReadString(482691); }
		}
		public string fenladex_ug_selnodelabel {
			get { return EmbeddedStringReader.ReadString(482744); }
		}
		/// <summary>
		/// This september key at 482799 is separate from specialfilteroperand_september at 487054.
		/// The two pass different numbers.
		/// </summary>
		public string fenladex_ug_september {
			get { return EmbeddedStringReader.ReadString(482799); }
		}
		public string fenladex_ug_serializationerror {
			get { return EmbeddedStringReader.ReadString(482848); }
		}
		public string fenladex_ug_set_this_property_to_false_to_hide_the_summary_footer_captions {
			get { return EmbeddedStringReader.ReadString(482915); }
		}
		public string fenladex_ug_show_description {
			get { return EmbeddedStringReader.ReadString(483071); }
		}
		public string fenladex_ug_show_toolbar {
			get { return EmbeddedStringReader.ReadString(483134); }
		}
		/// <summary>
		/// The sign_ keys from 483189 to 483538 form a third comparison set, apart from both row
		/// filter sets. A caller that reads sign_equals gets the text for 483189, not the text for
		/// 478173 or 479774.
		/// </summary>
		public string fenladex_ug_sign_equals {
			get { return EmbeddedStringReader.ReadString(483189); }
		}
		public string fenladex_ug_sign_greater_than {
			get { return EmbeddedStringReader.ReadString(483242); }
		}
		public string fenladex_ug_sign_greater_than_or_equal_to {
			get { return EmbeddedStringReader.ReadString(483307); }
		}
		public string fenladex_ug_sign_less_than {
			get { return EmbeddedStringReader.ReadString(483396); }
		}
		public string fenladex_ug_sign_less_than_or_equal_to {
			get { return EmbeddedStringReader.ReadString(483455); }
		}
		public string fenladex_ug_sign_not_equals {
			get { return EmbeddedStringReader.ReadString(483538); }
		}
		public string fenladex_ug_singapore_standard_time {
			get { return EmbeddedStringReader.ReadString(483599); }
		}
		/// <summary>
		/// smaller_than at 483676 is yet another less-than key with its own literal, alongside
		/// sign_less_than at 483396.
		/// </summary>
		public string fenladex_ug_smaller_than {
			get { return EmbeddedStringReader.ReadString(483676); }
		}
		public string fenladex_ug_smaller_than_or_equals {
			get { return EmbeddedStringReader.ReadString(483731); }
		}
		public string fenladex_ug_sort {
			get { return EmbeddedStringReader.ReadString(483806); }
		}
		/// <summary>
		/// The sound editor keys from 483845 to 484889 each return one control or dialog text. The
		/// getters themselves do nothing else.
		/// </summary>
		public string fenladex_ug_soundeditor_chkusefileorurl_text {
			get { return EmbeddedStringReader.ReadString(483845); }
		}
		public string fenladex_ug_soundeditor_chkusesystemsound_text {
			get { return EmbeddedStringReader.ReadString(483940); }
		}
		public string fenladex_ug_soundeditor_cmdbrowse_text {
			get { return EmbeddedStringReader.ReadString(484039); }
		}
		public string fenladex_ug_soundeditor_cmdcancel_text {
			get { return EmbeddedStringReader.ReadString(484122); }
		}
		public string fenladex_ug_soundeditor_cmdok_text {
			get { return EmbeddedStringReader.ReadString(484205); }
		}
		public string fenladex_ug_soundeditor_cmdplay_text {
			get { return EmbeddedStringReader.ReadString(484280); }
		}
		public string fenladex_ug_soundeditor_cmdremovesound_text {
			get { return EmbeddedStringReader.ReadString(484359); }
		}
		public string fenladex_ug_soundeditor_grpfileorurl_text {
			get { return EmbeddedStringReader.ReadString(484452); }
		}
		public string fenladex_ug_soundeditor_grpsystemsounds_text {
			get { return EmbeddedStringReader.ReadString(484541); }
		}
		public string fenladex_ug_soundeditor_none {
			get { return EmbeddedStringReader.ReadString(484636); }
		}
		/// <summary>
		/// openfiledialog_filter returns only the text read for 484699. Nothing in this getter
		/// splits, checks or parses that value.
		/// </summary>
		public string fenladex_ug_soundeditor_openfiledialog_filter {
			get { return EmbeddedStringReader.ReadString(484699); }
		}
		public string fenladex_ug_soundeditor_openfiledialog_text {
			get { return EmbeddedStringReader.ReadString(484796); }
		}
		public string fenladex_ug_soundeditor_title {
			get { return EmbeddedStringReader.ReadString(484889); }
		}
		public string fenladex_ug_south_africa_standard_time {
			get { return EmbeddedStringReader.ReadString(484954); }
		}
		/// <summary>
		/// The special filter operand keys, from april at 485037 to yesterday at 487774, follow the
		/// names in order, so months, relative periods and quarters mix. For example, lastmonth
		/// (485632) sits between june and lastquarter.
		/// </summary>
		public string fenladex_ug_specialfilteroperand_april {
			get { return EmbeddedStringReader.ReadString(485037); }
		}
		public string fenladex_ug_specialfilteroperand_august {
			get { return EmbeddedStringReader.ReadString(485120); }
		}
		public string fenladex_ug_specialfilteroperand_december {
			get { return EmbeddedStringReader.ReadString(485205); }
		}
		public string fenladex_ug_specialfilteroperand_february {
			get { return EmbeddedStringReader.ReadString(485294); }
		}
		public string fenladex_ug_specialfilteroperand_january {
			get { return EmbeddedStringReader.ReadString(485383); }
		}
		public string fenladex_ug_specialfilteroperand_july {
			get { return EmbeddedStringReader.ReadString(485470); }
		}
		public string fenladex_ug_specialfilteroperand_june {
			get { return EmbeddedStringReader.ReadString(485551); }
		}
		public string fenladex_ug_specialfilteroperand_lastmonth {
			get { return EmbeddedStringReader.ReadString(485632); }
		}
		public string fenladex_ug_specialfilteroperand_lastquarter {
			get { return EmbeddedStringReader.ReadString(485723); }
		}
		public string fenladex_ug_specialfilteroperand_lastweek {
			get { return EmbeddedStringReader.ReadString(485818); }
		}
		public string fenladex_ug_specialfilteroperand_lastyear {
			get { return EmbeddedStringReader.ReadString(485907); }
		}
		public string fenladex_ug_specialfilteroperand_march {
			get { return EmbeddedStringReader.ReadString(485996); }
		}
		public string fenladex_ug_specialfilteroperand_may {
			get { return EmbeddedStringReader.ReadString(486079); }
		}
		public string fenladex_ug_specialfilteroperand_nextmonth {
			get { return EmbeddedStringReader.ReadString(486158); }
		}
		public string fenladex_ug_specialfilteroperand_nextquarter {
			get { return EmbeddedStringReader.ReadString(486249); }
		}
		public string fenladex_ug_specialfilteroperand_nextweek {
			get { return EmbeddedStringReader.ReadString(486344); }
		}
		public string fenladex_ug_specialfilteroperand_nextyear {
			get { return EmbeddedStringReader.ReadString(486433); }
		}
		public string fenladex_ug_specialfilteroperand_november {
			get { return EmbeddedStringReader.ReadString(486522); }
		}
		public string fenladex_ug_specialfilteroperand_october {
			get { return EmbeddedStringReader.ReadString(486611); }
		}
		/// <summary>
		/// Quarter keys 1 to 4 read 486698, 486787, 486876 and 486965. The digit in the name is
		/// part of the key only; no arithmetic maps it to the number.
		/// </summary>
		public string fenladex_ug_specialfilteroperand_quarter1 {
			get { return EmbeddedStringReader.ReadString(486698); }
		}
		public string fenladex_ug_specialfilteroperand_quarter2 {
			get { return EmbeddedStringReader.ReadString(486787); }
		}
		public string fenladex_ug_specialfilteroperand_quarter3 {
			get { return EmbeddedStringReader.ReadString(486876); }
		}
		public string fenladex_ug_specialfilteroperand_quarter4 {
			get { return EmbeddedStringReader.ReadString(486965); }
		}
		public string fenladex_ug_specialfilteroperand_september {
			get { return EmbeddedStringReader.ReadString(487054); }
		}
		public string fenladex_ug_specialfilteroperand_thismonth {
			get { return EmbeddedStringReader.ReadString(487145); }
		}
		public string fenladex_ug_specialfilteroperand_thisquarter {
			get { return EmbeddedStringReader.ReadString(487236); }
		}
		public string fenladex_ug_specialfilteroperand_thisweek {
			get { return EmbeddedStringReader.ReadString(487331); }
		}
		public string fenladex_ug_specialfilteroperand_thisyear {
			get { return EmbeddedStringReader.ReadString(487420); }
		}
		/// <summary>
		/// today, tomorrow and yesterday are plain text keys. These getters read no clock and
		/// return the same text whatever the current date is.
		/// </summary>
		public string fenladex_ug_specialfilteroperand_today {
			get { return EmbeddedStringReader.ReadString(487509); }
		}
		public string fenladex_ug_specialfilteroperand_tomorrow {
			get { return EmbeddedStringReader.ReadString(487592); }
		}
		public string fenladex_ug_specialfilteroperand_yeartodate {
			get { return EmbeddedStringReader.ReadString(487681); }
		}
		public string fenladex_ug_specialfilteroperand_yesterday {
			get { return EmbeddedStringReader.ReadString(487774); }
		}
		/// <summary>
		/// The name states a condition about allowcolsizing, but the getter checks nothing. It
		/// always calls ReadString(487865) and returns the result.
		/// </summary>
		public string fenladex_ug_specifies_column_autosizing_mode_if_allowcolsizing_is_set_to_none_then_this_is_ignored {
			get { return EmbeddedStringReader.ReadString(487865); }
		}
		public string fenladex_ug_specifies_how_cell_merging_is_performed {
			get { return EmbeddedStringReader.ReadString(488069); }
		}
		public string fenladex_ug_specifies_how_cells_are_navigated_when_using_up_and_down_arrow_keys {
			get { return EmbeddedStringReader.ReadString(488178); }
		}
		public string fenladex_ug_specifies_how_multiple_cells_are_range_selected_using_mouse_and_keyboard {
			get { return EmbeddedStringReader.ReadString(488344); }
		}
		public string fenladex_ug_specifies_how_the_cells_get_rendered {
			get { return EmbeddedStringReader.ReadString(488520); }
		}
		public string fenladex_ug_specifies_how_the_empty_rows_are_displayed {
			get { return EmbeddedStringReader.ReadString(488623); }
		}
		public string fenladex_ug_specifies_how_to_load_new_bands_in_data_source {
			get { return EmbeddedStringReader.ReadString(488738); }
		}
		public string fenladex_ug_specifies_how_to_load_new_columns_in_data_source {
			get { return EmbeddedStringReader.ReadString(488861); }
		}
		public string fenladex_ug_specifies_if_and_how_headers_are_displayed {
			get { return EmbeddedStringReader.ReadString(488988); }
		}
		public string fenladex_ug_specifies_if_and_which_of_the_multi_cell_operations_the_user_is_allowed_to_perform {
			get { return EmbeddedStringReader.ReadString(489103); }
		}
		/// <summary>
		/// Like the other specifies_ keys from 487865 onward, this getter only supplies text for
		/// 489299 and applies no filtering action itself.
		/// </summary>
		public string fenladex_ug_specifies_the_action_to_take_on_filtered_out_rows {
			get { return EmbeddedStringReader.ReadString(489299); }
		}
		public string fenladex_ug_specifies_the_behavior_when_the_user_attempts_to_leave_a_cell_after_entering_an_invalid_value {
			get { return EmbeddedStringReader.ReadString(489429); }
		}
		/// <summary>
		/// The delimiter key (489647) and the separator key (489807) are distinct members with
		/// distinct literals, even though their names are almost identical.
		/// </summary>
		public string fenladex_ug_specifies_the_cell_value_delimiter_when_copying_to_the_clipboard {
			get { return EmbeddedStringReader.ReadString(489647); }
		}
		public string fenladex_ug_specifies_the_cell_value_separator_when_copying_to_the_clipboard {
			get { return EmbeddedStringReader.ReadString(489807); }
		}
		/// <summary>
		/// 489967 is the highest literal in this listing. Reading this property returns
		/// ReadString(489967) just as every other getter here does for its own number.
		/// </summary>
		public string fenladex_ug_specifies_the_insets_around_the_cell {
			get { return EmbeddedStringReader.ReadString(489967); }
		}

		#endregion
	}
	#endregion

}
