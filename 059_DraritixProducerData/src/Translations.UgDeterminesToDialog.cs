/*
 * Supplies user-facing text through read-only string properties on the partial Translations class.
 * Each getter passes a fixed integer to EmbeddedStringReader.ReadString and returns whatever
 * GetTranslation gives back for that result. The property names sort the text by the screen or
 * feature it serves: grid appearance descriptions, parse diagnostics, column summary choices, and
 * activity, appointment, reminder and recurrence dialogs. No property here calls another or keeps
 * any state, so they can be read in any order, and every read repeats both calls. A property is
 * tied to its text only by its integer constant; the property name itself is passed to neither
 * call.
 */
using Draritix.Data;
using System.Data.Common;
using Accessors;

namespace Draritix.Producer.Data
{
    public partial class Translations : TranslationsBase
    {

        /// <summary>
        /// Reading this property calls ReadString(342120) and hands the returned string straight to
        /// GetTranslation, and that call's result is the property value. Nothing is stored in the
        /// getter, so two reads of this property make two ReadString calls and two GetTranslation
        /// calls. The same shape holds for every property below, down to the last one in the class
        /// body.
        /// </summary>
        public string fenladex_ug_determines_the_appearance_of_active_row_cells 
        { 
            // The nesting fixes the order of the calls. ReadString runs first because its result
            // is GetTranslation's only argument, so GetTranslation receives the string ReadString
            // produced, not 342120 itself.
            get { return GetTranslation(EmbeddedStringReader.ReadString(342120)); }
        }

        public string fenladex_ug_determines_the_appearance_of_add_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(342241)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_associated_with_headers_that_are_fixed 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(342346)); }
        }

        /// <summary>
        /// This property and the next differ in name only by their trailing words, but they read
        /// different constants, 342524 and 342651, so each is looked up separately. Swapping the
        /// two constants would swap what callers see without any compile error.
        /// </summary>
        public string fenladex_ug_determines_the_appearance_of_cells_in_filter_row 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(342524)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_in_filter_row_that_have_active_filters 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(342651)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_of_add_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(342829)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_of_filtered_in_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(342952)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_of_filtered_out_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343092)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_of_fixed_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343234)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_of_template_add_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343361)); }
        }

        /// <summary>
        /// Three properties here have names ending in idataerrorinfo. They read their own
        /// constants, 343503, 345486 and 345712, so changing one of these numbers affects only the
        /// property that holds it.
        /// </summary>
        public string fenladex_ug_determines_the_appearance_of_cells_with_data_error_as_indicated_by_idataerrorinfo 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343503)); }
        }

        public string fenladex_ug_determines_the_appearance_of_cells_with_formula_errors 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343697)); }
        }

        public string fenladex_ug_determines_the_appearance_of_clear_filter_buttons_in_filter_row 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343837)); }
        }

        public string fenladex_ug_determines_the_appearance_of_filtered_in_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(343995)); }
        }

        public string fenladex_ug_determines_the_appearance_of_filtered_out_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344116)); }
        }

        public string fenladex_ug_determines_the_appearance_of_filter_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344239)); }
        }

        public string fenladex_ug_determines_the_appearance_of_filter_rows_that_have_active_filters 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344350)); }
        }

        public string fenladex_ug_determines_the_appearance_of_fixed_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344512)); }
        }

        public string fenladex_ug_determines_the_appearance_of_headers_that_are_fixed 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344621)); }
        }

        /// <summary>
        /// The horizontal and vertical splitter texts read 344755 and 346611. They are declared far
        /// apart, so a change to one does not touch the other unless its constant is edited as
        /// well.
        /// </summary>
        public string fenladex_ug_determines_the_appearance_of_horizontal_splitter_bar_and_the_split_box 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344755)); }
        }

        public string fenladex_ug_determines_the_appearance_of_merged_cells 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(344927)); }
        }

        public string fenladex_ug_determines_the_appearance_of_operator_indicators_in_filter_row 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(345040)); }
        }

        public string fenladex_ug_determines_the_appearance_of_prompts_in_template_add_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(345196)); }
        }

        public string fenladex_ug_determines_the_appearance_of_row_selectors_of_fixed_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(345342)); }
        }

        public string fenladex_ug_determines_the_appearance_of_row_selectors_of_rows_with_data_error_as_indicated_by_idataerrorinfo 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(345486)); }
        }

        public string fenladex_ug_determines_the_appearance_of_rows_with_data_error_as_indicated_by_idataerrorinfo 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(345712)); }
        }

        public string fenladex_ug_determines_the_appearance_of_special_row_separator_elements 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(345904)); }
        }

        public string fenladex_ug_determines_the_appearance_of_summaries_in_group_by_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346054)); }
        }

        public string fenladex_ug_determines_the_appearance_of_template_add_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346196)); }
        }

        public string fenladex_ug_determines_the_appearance_of_the_prompt_in_filter_row 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346319)); }
        }

        public string fenladex_ug_determines_the_appearance_of_the_row_selectors_of_filter_rows 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346457)); }
        }

        public string fenladex_ug_determines_the_appearance_of_vertical_splitter_bar_and_the_split_box 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346611)); }
        }

        /// <summary>
        /// These four diagnostic properties take no arguments, like every property here. If a
        /// message must include a token, a position or other details, the caller has to combine
        /// them with the returned string, because the getter cannot receive them.
        /// </summary>
        public string fenladex_ug_diagnostic_error_errornonterminal 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346779)); }
        }

        public string fenladex_ug_diagnostic_error_expected 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346876)); }
        }

        public string fenladex_ug_diagnostic_error_unexpectedtoken 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(346957)); }
        }

        public string fenladex_ug_diagnostic_error_unrecognizedcontent 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347052)); }
        }

        /// <summary>
        /// Six summary-choice properties follow, from 347155 to 347732. Nothing is cached, so a
        /// caller that fills a list with all six options makes six ReadString calls and six
        /// GetTranslation calls, and it makes them again each time the list is rebuilt.
        /// </summary>
        public string fenladex_ug_display_no_summary_information_for_the_column 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347155)); }
        }

        public string fenladex_ug_display_the_average_of_the_values_in_the_column 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347276)); }
        }

        public string fenladex_ug_display_the_maximum_value_in_the_column 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347401)); }
        }

        public string fenladex_ug_display_the_minimum_value_in_the_column 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347510)); }
        }

        public string fenladex_ug_display_the_number_of_value_in_the_column 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347619)); }
        }

        public string fenladex_ug_display_the_sum_of_the_values_in_the_column 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347732)); }
        }

        /// <summary>
        /// The activity-category dialog properties include button, caption, help and column-header
        /// texts. Each resolves through its own constant, so a caller that needs several of these
        /// labels must read each property separately. No property returns more than one string.
        /// </summary>
        public string fenladex_ug_dlg_activitycategory_btn_delete 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347849)); }
        }

        public string fenladex_ug_dlg_activitycategory_btn_new 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(347942)); }
        }

        public string fenladex_ug_dlg_activitycategory_btn_rename 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348029)); }
        }

        public string fenladex_ug_dlg_activitycategory_caption 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348122)); }
        }

        /// <summary>
        /// The name and title of the category-creation dialog sit between the caption and the help
        /// text in this listing. Their constants, 348209 and 348306, still rise in declaration
        /// order like the ones around them.
        /// </summary>
        public string fenladex_ug_dlg_activitycategorycreation_name 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348209)); }
        }

        public string fenladex_ug_dlg_activitycategorycreation_title 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348306)); }
        }

        public string fenladex_ug_dlg_activitycategory_helptext 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348405)); }
        }

        public string fenladex_ug_dlg_activitycategory_literal_color 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348494)); }
        }

        public string fenladex_ug_dlg_activitycategory_literal_notinmasterlist 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348593)); }
        }

        public string fenladex_ug_dlg_activitycategory_namecolumnheader 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348712)); }
        }

        /// <summary>
        /// The activity core labels range from 348817 to 349475. The two descriptionformatoverwrite
        /// properties, definite and possible, resolve separately through 349013 and 349149, so a
        /// caller that picks one of them must make that choice itself.
        /// </summary>
        public string fenladex_ug_dlg_activity_core_clearallcategories 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348817)); }
        }

        public string fenladex_ug_dlg_activity_core_clearcategory 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(348920)); }
        }

        public string fenladex_ug_dlg_activity_core_descriptionformatoverwritedefinite 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349013)); }
        }

        public string fenladex_ug_dlg_activity_core_descriptionformatoverwritepossible 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349149)); }
        }

        public string fenladex_ug_dlg_activity_core_displaycategoriesdialog 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349285)); }
        }

        public string fenladex_ug_dlg_activity_core_owner 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349398)); }
        }

        public string fenladex_ug_dlg_activity_core_reminder 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349475)); }
        }

        /// <summary>
        /// The three activity-type labels, appointment, journal and task, are not declared next to
        /// each other because the chooser texts sit between them. They read 349558, 349885 and
        /// 349964.
        /// </summary>
        public string fenladex_ug_dlg_activitytype_appointment 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349558)); }
        }

        public string fenladex_ug_dlg_activitytypechooserdialog_title_newactivity 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349645)); }
        }

        public string fenladex_ug_dlg_activitytypechooser_newactivitymessage 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349770)); }
        }

        public string fenladex_ug_dlg_activitytype_journal 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349885)); }
        }

        public string fenladex_ug_dlg_activitytype_task 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(349964)); }
        }

        /// <summary>
        /// Both conflict-message properties are plain getters like the rest. Any appointment
        /// details a caller wants to show beside the conflict text have to be added after the read.
        /// </summary>
        public string fenladex_ug_dlg_appointment_core_adjacentappointmentconflictmessage 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350037)); }
        }

        public string fenladex_ug_dlg_appointment_core_alldayevent 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350179)); }
        }

        public string fenladex_ug_dlg_appointment_core_appointmentconflictmessage 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350274)); }
        }

        /// <summary>
        /// The buttontool labels for categorize, delete, recurrence, save-close and time zones each
        /// read their own constant, from 350399 to 350849. A caller building these buttons gets one
        /// string per read and nothing else.
        /// </summary>
        public string fenladex_ug_dlg_appointment_core_buttontool_categorize 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350399)); }
        }

        public string fenladex_ug_dlg_appointment_core_buttontool_delete 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350514)); }
        }

        public string fenladex_ug_dlg_appointment_core_buttontool_recurrence 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350621)); }
        }

        public string fenladex_ug_dlg_appointment_core_buttontool_saveclose 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350736)); }
        }

        public string fenladex_ug_dlg_appointment_core_buttontool_timezones 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350849)); }
        }

        public string fenladex_ug_dlg_appointment_core_combotool_reminder 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(350962)); }
        }

        /// <summary>
        /// The end-time label reads 351071, and the start-time label further down reads 351923.
        /// Having separate constants lets the two labels resolve to different texts even though the
        /// getters have the same form.
        /// </summary>
        public string fenladex_ug_dlg_appointment_core_endtime 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351071)); }
        }

        public string fenladex_ug_dlg_appointment_core_location 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351158)); }
        }

        public string fenladex_ug_dlg_appointment_core_occurrencedescription 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351247)); }
        }

        public string fenladex_ug_dlg_appointment_core_recurrencerootdescription 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351362)); }
        }

        public string fenladex_ug_dlg_appointment_core_recurrencerootlabel 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351485)); }
        }

        public string fenladex_ug_dlg_appointment_core_ribbongroup_actions 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351596)); }
        }

        public string fenladex_ug_dlg_appointment_core_ribbongroup_options 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351707)); }
        }

        public string fenladex_ug_dlg_appointment_core_ribbongroup_tags 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351818)); }
        }

        public string fenladex_ug_dlg_appointment_core_starttime 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(351923)); }
        }

        public string fenladex_ug_dlg_appointment_core_subject 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352014)); }
        }

        /// <summary>
        /// The reminder units come in two forms, plural ones such as days at 352101 and literal
        /// singular ones such as literal_day at 352281. Nothing in these getters looks at a count,
        /// so the caller decides which form to read.
        /// </summary>
        public string fenladex_ug_dlg_appointment_reminder_days 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352101)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_hours 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352190)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_literal_day 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352281)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_literal_hour 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352384)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_literal_minute 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352489)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_literal_now 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352598)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_literal_week 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352701)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_minutes 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352806)); }
        }

        /// <summary>
        /// The none and one-unit reminder choices, from 352901 to 353277, are separate properties.
        /// They are not built by combining a number with a unit label read from another property
        /// here.
        /// </summary>
        public string fenladex_ug_dlg_appointment_reminder_none 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352901)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_oneday 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(352990)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_onehour 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353083)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_oneminute 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353178)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_oneweek 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353277)); }
        }

        public string fenladex_ug_dlg_appointment_reminder_weeks 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353372)); }
        }

        /// <summary>
        /// Journal duration reads 353463, and the recurrence-dialog duration further down reads
        /// 355248. The two labels share a name ending but resolve independently of each other.
        /// </summary>
        public string fenladex_ug_dlg_journal_core_duration 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353463)); }
        }

        /// <summary>
        /// The recurrence chooser titles for delete, delete recurring task and open read 353544,
        /// 353655 and 353793. A caller that shows the chooser picks the title by choosing which of
        /// these properties to read.
        /// </summary>
        public string fenladex_ug_dlg_recurrencechooserdialog_title_delete 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353544)); }
        }

        public string fenladex_ug_dlg_recurrencechooserdialog_title_deleterecurringtask 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353655)); }
        }

        public string fenladex_ug_dlg_recurrencechooserdialog_title_open 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353793)); }
        }

        /// <summary>
        /// The chooser literals come in occurrence and series pairs for delete and open. Each
        /// choice reads its own constant, so the caller's choice between occurrence and series
        /// decides only which getter runs.
        /// </summary>
        public string fenladex_ug_dlg_recurrencechooser_literal_deletecurrenttaskoccurrence 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(353900)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_deletecurrenttaskseries 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354046)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_deleteoccurrence 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354184)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_deleteseries 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354307)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_deletingcurrenttaskmessage 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354422)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_deletingmessage 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354566)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_openingmessage 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354687)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_openoccurrence 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354806)); }
        }

        public string fenladex_ug_dlg_recurrencechooser_literal_openseries 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(354925)); }
        }

        /// <summary>
        /// The recurrence dialog core labels run from 355036 to 355721. A caller that builds the
        /// full dialog reads each one separately, and each read costs one ReadString call and one
        /// GetTranslation call.
        /// </summary>
        public string fenladex_ug_dlg_recurrence_core_activityrecurrencetitle 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355036)); }
        }

        public string fenladex_ug_dlg_recurrence_core_activitytime 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355153)); }
        }

        public string fenladex_ug_dlg_recurrence_core_duration 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355248)); }
        }

        public string fenladex_ug_dlg_recurrence_core_end 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355335)); }
        }

        public string fenladex_ug_dlg_recurrence_core_recurrencepattern 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355412)); }
        }

        public string fenladex_ug_dlg_recurrence_core_recurrencerange 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355517)); }
        }

        public string fenladex_ug_dlg_recurrence_core_removerecurrence 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355618)); }
        }

        public string fenladex_ug_dlg_recurrence_core_start 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355721)); }
        }

        /// <summary>
        /// The daily-pattern literals for days, every and every weekday read 355802, 355913 and
        /// 356026. Any interval number shown beside them comes from the caller, not from these
        /// getters.
        /// </summary>
        public string fenladex_ug_dlg_recurrence_dailypattern_literal_days 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355802)); }
        }

        public string fenladex_ug_dlg_recurrence_dailypattern_literal_every 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(355913)); }
        }

        public string fenladex_ug_dlg_recurrence_dailypattern_literal_everyweekday 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356026)); }
        }

        /// <summary>
        /// The recurrence-duration units mirror the reminder units in form but use other constants.
        /// For example, literal_day here reads 356329, while the reminder's literal_day reads
        /// 352281, so changing one does not affect the other.
        /// </summary>
        public string fenladex_ug_dlg_recurrence_duration_days 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356153)); }
        }

        public string fenladex_ug_dlg_recurrence_duration_hours 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356240)); }
        }

        public string fenladex_ug_dlg_recurrence_duration_literal_day 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356329)); }
        }

        public string fenladex_ug_dlg_recurrence_duration_literal_hour 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356430)); }
        }

        public string fenladex_ug_dlg_recurrence_duration_literal_minute 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356533)); }
        }

        public string fenladex_ug_dlg_recurrence_duration_literal_minutesbeforestart 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356640)); }
        }

        /// <summary>
        /// This is the last property in the class body, and it reads 356772, the largest constant
        /// here. The constants rise strictly from 342120 down the listing in declaration order.
        /// </summary>
        public string fenladex_ug_dlg_recurrence_duration_literal_week 
        { 
            get { return GetTranslation(EmbeddedStringReader.ReadString(356772)); }
        }

    }
}
