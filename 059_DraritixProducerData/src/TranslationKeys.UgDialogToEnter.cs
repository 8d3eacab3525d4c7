/*
 * Returns display text for a set of keys: each get-only property passes its own fixed integer to
 * EmbeddedStringReader.ReadString and returns the result unchanged. The class implements
 * ITranslationKeys. The members here declare no fields, so they share no state on the instance and
 * can be read in any order. Every read makes a new call to the reader with the same argument.
 * Across all keys the arguments are distinct and rise strictly in the order the keys are declared,
 * from 352190 to 366297.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  public partial class TranslationKeys : ITranslationKeys
  {
    /// <summary>
    /// A key's text is fixed only by the integer in its getter. Renaming the property keeps the
    /// text it returns, while changing the number points it at other text.
    /// </summary>
    public string  fenladex_ug_dlg_appointment_reminder_hours { get {return EmbeddedStringReader.ReadString(352190); }}
    /// <summary>
    /// Gaps between neighbouring arguments vary. For example, 352281 minus 352190 is 91, while
    /// 352384 minus 352281 is 103, so the numbers follow no fixed step.
    /// </summary>
    public string  fenladex_ug_dlg_appointment_reminder_literal_day { get {return EmbeddedStringReader.ReadString(352281); }}
    public string  fenladex_ug_dlg_appointment_reminder_literal_hour { get {return EmbeddedStringReader.ReadString(352384); }}
    public string  fenladex_ug_dlg_appointment_reminder_literal_minute { get {return EmbeddedStringReader.ReadString(352489); }}
    /// <summary>
    /// Like every getter here, this one has no setter and takes no input, so a caller cannot pass
    /// any argument to choose among texts. The result depends only on what the reader returns for
    /// this fixed number.
    /// </summary>
    public string  fenladex_ug_dlg_appointment_reminder_literal_now { get {return EmbeddedStringReader.ReadString(352598); }}
    public string  fenladex_ug_dlg_appointment_reminder_literal_week { get {return EmbeddedStringReader.ReadString(352701); }}
    public string  fenladex_ug_dlg_appointment_reminder_minutes { get {return EmbeddedStringReader.ReadString(352806); }}
    /// <summary>
    /// No null check or fallback is made, so whatever ReadString returns for this argument, null
    /// included, reaches the caller as it is.
    /// </summary>
    public string  fenladex_ug_dlg_appointment_reminder_none { get {return EmbeddedStringReader.ReadString(352901); }}
    public string  fenladex_ug_dlg_appointment_reminder_oneday { get {return EmbeddedStringReader.ReadString(352990); }}
    public string  fenladex_ug_dlg_appointment_reminder_onehour { get {return EmbeddedStringReader.ReadString(353083); }}
    public string  fenladex_ug_dlg_appointment_reminder_oneminute { get {return EmbeddedStringReader.ReadString(353178); }}
    public string  fenladex_ug_dlg_appointment_reminder_oneweek { get {return EmbeddedStringReader.ReadString(353277); }}
    public string  fenladex_ug_dlg_appointment_reminder_weeks { get {return EmbeddedStringReader.ReadString(353372); }}
    /// <summary>
    /// Each getter body is a single call, so if ReadString throws for an argument, the exception
    /// goes straight to the code reading the property.
    /// </summary>
    public string  fenladex_ug_dlg_journal_core_duration { get {return EmbeddedStringReader.ReadString(353463); }}
    /// <summary>
    /// None of these getters stores the string it gets back, so reading the same key many times
    /// repeats the reader call each time.
    /// </summary>
    public string  fenladex_ug_dlg_recurrencechooserdialog_title_delete { get {return EmbeddedStringReader.ReadString(353544); }}
    public string  fenladex_ug_dlg_recurrencechooserdialog_title_deleterecurringtask { get {return EmbeddedStringReader.ReadString(353655); }}
    public string  fenladex_ug_dlg_recurrencechooserdialog_title_open { get {return EmbeddedStringReader.ReadString(353793); }}
    /// <summary>
    /// No two keys share an argument. A line copied to add a key without a new number would make
    /// both properties return the same text.
    /// </summary>
    public string  fenladex_ug_dlg_recurrencechooser_literal_deletecurrenttaskoccurrence { get {return EmbeddedStringReader.ReadString(353900); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_deletecurrenttaskseries { get {return EmbeddedStringReader.ReadString(354046); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_deleteoccurrence { get {return EmbeddedStringReader.ReadString(354184); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_deleteseries { get {return EmbeddedStringReader.ReadString(354307); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_deletingcurrenttaskmessage { get {return EmbeddedStringReader.ReadString(354422); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_deletingmessage { get {return EmbeddedStringReader.ReadString(354566); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_openingmessage { get {return EmbeddedStringReader.ReadString(354687); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_openoccurrence { get {return EmbeddedStringReader.ReadString(354806); }}
    public string  fenladex_ug_dlg_recurrencechooser_literal_openseries { get {return EmbeddedStringReader.ReadString(354925); }}
    /// <summary>
    /// Arguments keep rising with position: 355036 here sits above the 354925 on the line before,
    /// matching the order in which the keys are listed.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_core_activityrecurrencetitle { get {return EmbeddedStringReader.ReadString(355036); }}
    public string  fenladex_ug_dlg_recurrence_core_activitytime { get {return EmbeddedStringReader.ReadString(355153); }}
    public string  fenladex_ug_dlg_recurrence_core_duration { get {return EmbeddedStringReader.ReadString(355248); }}
    public string  fenladex_ug_dlg_recurrence_core_end { get {return EmbeddedStringReader.ReadString(355335); }}
    public string  fenladex_ug_dlg_recurrence_core_recurrencepattern { get {return EmbeddedStringReader.ReadString(355412); }}
    public string  fenladex_ug_dlg_recurrence_core_recurrencerange { get {return EmbeddedStringReader.ReadString(355517); }}
    public string  fenladex_ug_dlg_recurrence_core_removerecurrence { get {return EmbeddedStringReader.ReadString(355618); }}
    public string  fenladex_ug_dlg_recurrence_core_start { get {return EmbeddedStringReader.ReadString(355721); }}
    /// <summary>
    /// Adding a key means adding one more property of this shape with an integer of its own; no
    /// table or registration step appears in these getters.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_dailypattern_literal_days { get {return EmbeddedStringReader.ReadString(355802); }}
    public string  fenladex_ug_dlg_recurrence_dailypattern_literal_every { get {return EmbeddedStringReader.ReadString(355913); }}
    public string  fenladex_ug_dlg_recurrence_dailypattern_literal_everyweekday { get {return EmbeddedStringReader.ReadString(356026); }}
    public string  fenladex_ug_dlg_recurrence_duration_days { get {return EmbeddedStringReader.ReadString(356153); }}
    /// <summary>
    /// Duration keys repeat names found among the reminder keys, such as hours, yet each uses a
    /// different argument. Here it is 356240, against 352190 for the reminder hours key, so the two
    /// are read separately.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_duration_hours { get {return EmbeddedStringReader.ReadString(356240); }}
    public string  fenladex_ug_dlg_recurrence_duration_literal_day { get {return EmbeddedStringReader.ReadString(356329); }}
    public string  fenladex_ug_dlg_recurrence_duration_literal_hour { get {return EmbeddedStringReader.ReadString(356430); }}
    public string  fenladex_ug_dlg_recurrence_duration_literal_minute { get {return EmbeddedStringReader.ReadString(356533); }}
    public string  fenladex_ug_dlg_recurrence_duration_literal_minutesbeforestart { get {return EmbeddedStringReader.ReadString(356640); }}
    public string  fenladex_ug_dlg_recurrence_duration_literal_week { get {return EmbeddedStringReader.ReadString(356772); }}
    public string  fenladex_ug_dlg_recurrence_duration_minutes { get {return EmbeddedStringReader.ReadString(356875); }}
    /// <summary>
    /// The none key appears in both the reminder and duration groups, at 352901 and 356968, and
    /// neither getter refers to the other.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_duration_none { get {return EmbeddedStringReader.ReadString(356968); }}
    public string  fenladex_ug_dlg_recurrence_duration_oneday { get {return EmbeddedStringReader.ReadString(357055); }}
    public string  fenladex_ug_dlg_recurrence_duration_onehour { get {return EmbeddedStringReader.ReadString(357146); }}
    public string  fenladex_ug_dlg_recurrence_duration_oneminute { get {return EmbeddedStringReader.ReadString(357239); }}
    public string  fenladex_ug_dlg_recurrence_duration_oneweek { get {return EmbeddedStringReader.ReadString(357336); }}
    public string  fenladex_ug_dlg_recurrence_duration_weeks { get {return EmbeddedStringReader.ReadString(357429); }}
    /// <summary>
    /// The monthly keys named elementorder and complextextfield2, 4 and 6 are plain string getters
    /// like the rest; nothing here joins, splits or orders their texts.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_monthlypattern_complex_elementorder { get {return EmbeddedStringReader.ReadString(357518); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield2 { get {return EmbeddedStringReader.ReadString(357650); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield4 { get {return EmbeddedStringReader.ReadString(357792); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield6 { get {return EmbeddedStringReader.ReadString(357934); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_day { get {return EmbeddedStringReader.ReadString(358076); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_daycapitalized { get {return EmbeddedStringReader.ReadString(358189); }}
    /// <summary>
    /// The five ordinal keys, first through fourth plus last, are read one by one. The getters hold
    /// no list or index, so any ordering among them is left to the code that reads them.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_first { get {return EmbeddedStringReader.ReadString(358325); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_fourth { get {return EmbeddedStringReader.ReadString(358459); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_last { get {return EmbeddedStringReader.ReadString(358595); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_second { get {return EmbeddedStringReader.ReadString(358727); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_third { get {return EmbeddedStringReader.ReadString(358863); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_the { get {return EmbeddedStringReader.ReadString(358997); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_weekday { get {return EmbeddedStringReader.ReadString(359110); }}
    public string  fenladex_ug_dlg_recurrence_monthlypattern_literal_weekendday { get {return EmbeddedStringReader.ReadString(359231); }}
    /// <summary>
    /// The daily, monthly, weekly and yearly pattern keys are separate properties rather than
    /// values of one lookup, so each pattern's text is reached by its own property name.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_pattern_literal_daily { get {return EmbeddedStringReader.ReadString(359358); }}
    public string  fenladex_ug_dlg_recurrence_pattern_literal_monthly { get {return EmbeddedStringReader.ReadString(359461); }}
    public string  fenladex_ug_dlg_recurrence_pattern_literal_weekly { get {return EmbeddedStringReader.ReadString(359568); }}
    public string  fenladex_ug_dlg_recurrence_pattern_literal_yearly { get {return EmbeddedStringReader.ReadString(359673); }}
    /// <summary>
    /// Range keys return text only; nothing in these getters checks, counts or formats dates or
    /// occurrence numbers.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_range_literal_endafter { get {return EmbeddedStringReader.ReadString(359778); }}
    public string  fenladex_ug_dlg_recurrence_range_literal_endby { get {return EmbeddedStringReader.ReadString(359883); }}
    public string  fenladex_ug_dlg_recurrence_range_literal_noenddate { get {return EmbeddedStringReader.ReadString(359982); }}
    public string  fenladex_ug_dlg_recurrence_range_literal_occurrences { get {return EmbeddedStringReader.ReadString(360089); }}
    public string  fenladex_ug_dlg_recurrence_range_literal_start { get {return EmbeddedStringReader.ReadString(360200); }}
    public string  fenladex_ug_dlg_recurrence_shouldshowrecurrencedescription { get {return EmbeddedStringReader.ReadString(360299); }}
    public string  fenladex_ug_dlg_recurrence_weeklypattern_literal_recurevery { get {return EmbeddedStringReader.ReadString(360422); }}
    public string  fenladex_ug_dlg_recurrence_weeklypattern_literal_weekson { get {return EmbeddedStringReader.ReadString(360547); }}
    /// <summary>
    /// The yearly pattern keys have the same getter shape as the monthly set, with their own
    /// arguments running from 360666 to 361816.
    /// </summary>
    public string  fenladex_ug_dlg_recurrence_yearlypattern_complex_elementorder { get {return EmbeddedStringReader.ReadString(360666); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield2 { get {return EmbeddedStringReader.ReadString(360796); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield4 { get {return EmbeddedStringReader.ReadString(360936); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield6 { get {return EmbeddedStringReader.ReadString(361076); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_on { get {return EmbeddedStringReader.ReadString(361216); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_onthe { get {return EmbeddedStringReader.ReadString(361325); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_recurevery { get {return EmbeddedStringReader.ReadString(361440); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_simpletextfield { get {return EmbeddedStringReader.ReadString(361565); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_literal_years { get {return EmbeddedStringReader.ReadString(361701); }}
    public string  fenladex_ug_dlg_recurrence_yearlypattern_simple_elementorder { get {return EmbeddedStringReader.ReadString(361816); }}
    /// <summary>
    /// Reminder keys start here at 361943, above every recurrence argument, so the rising order
    /// continues unbroken across the groups.
    /// </summary>
    public string  fenladex_ug_dlg_reminder_literal_dismiss { get {return EmbeddedStringReader.ReadString(361943); }}
    public string  fenladex_ug_dlg_reminder_literal_dismissall { get {return EmbeddedStringReader.ReadString(362030); }}
    public string  fenladex_ug_dlg_reminder_literal_duein { get {return EmbeddedStringReader.ReadString(362123); }}
    public string  fenladex_ug_dlg_reminder_literal_openitem { get {return EmbeddedStringReader.ReadString(362206); }}
    public string  fenladex_ug_dlg_reminder_literal_remindersselected { get {return EmbeddedStringReader.ReadString(362295); }}
    public string  fenladex_ug_dlg_reminder_literal_snooze { get {return EmbeddedStringReader.ReadString(362402); }}
    public string  fenladex_ug_dlg_reminder_literal_snoozeprompt { get {return EmbeddedStringReader.ReadString(362487); }}
    public string  fenladex_ug_dlg_reminder_literal_starttimedescription { get {return EmbeddedStringReader.ReadString(362584); }}
    public string  fenladex_ug_dlg_reminder_literal_subject { get {return EmbeddedStringReader.ReadString(362697); }}
    public string  fenladex_ug_dlg_reminder_overdue { get {return EmbeddedStringReader.ReadString(362784); }}
    public string  fenladex_ug_dlg_reminder_title { get {return EmbeddedStringReader.ReadString(362855); }}
    /// <summary>
    /// Text for the cancel and ok buttons comes through the same reader as every other key; nothing
    /// in these getters supplies a default.
    /// </summary>
    public string  fenladex_ug_dlg_scheduledialog_btn_cancel { get {return EmbeddedStringReader.ReadString(362922); }}
    public string  fenladex_ug_dlg_scheduledialog_btn_ok { get {return EmbeddedStringReader.ReadString(363011); }}
    /// <summary>
    /// Task keys such as dueindays and overduebydays return the text alone. No day count is passed
    /// in or inserted by these getters.
    /// </summary>
    public string  fenladex_ug_dlg_task_core_duedate { get {return EmbeddedStringReader.ReadString(363092); }}
    public string  fenladex_ug_dlg_task_core_dueindays { get {return EmbeddedStringReader.ReadString(363165); }}
    public string  fenladex_ug_dlg_task_core_duetoday { get {return EmbeddedStringReader.ReadString(363242); }}
    public string  fenladex_ug_dlg_task_core_duetomorrow { get {return EmbeddedStringReader.ReadString(363317); }}
    public string  fenladex_ug_dlg_task_core_dueyesterday { get {return EmbeddedStringReader.ReadString(363398); }}
    public string  fenladex_ug_dlg_task_core_overduebydays { get {return EmbeddedStringReader.ReadString(363481); }}
    public string  fenladex_ug_dlg_task_core_percentcomplete { get {return EmbeddedStringReader.ReadString(363566); }}
    public string  fenladex_ug_dlg_task_core_startdate { get {return EmbeddedStringReader.ReadString(363655); }}
    /// <summary>
    /// The time zone chooser keys follow the same single-call form, with arguments 363732, 363815
    /// and 363916.
    /// </summary>
    public string  fenladex_ug_dlg_timezonechooser_header { get {return EmbeddedStringReader.ReadString(363732); }}
    public string  fenladex_ug_dlg_timezonechooser_literal_message { get {return EmbeddedStringReader.ReadString(363815); }}
    public string  fenladex_ug_dlg_timezonechooser_literal_selector { get {return EmbeddedStringReader.ReadString(363916); }}
    /// <summary>
    /// From here the keys drop the dlg segment from their names but keep the same getter form, and
    /// the arguments keep rising from 364019.
    /// </summary>
    public string  fenladex_ug_does_not_contain { get {return EmbeddedStringReader.ReadString(364019); }}
    public string  fenladex_ug_does_not_end_with { get {return EmbeddedStringReader.ReadString(364082); }}
    public string  fenladex_ug_does_not_equal { get {return EmbeddedStringReader.ReadString(364147); }}
    public string  fenladex_ug_does_not_match { get {return EmbeddedStringReader.ReadString(364206); }}
    public string  fenladex_ug_does_not_start_with { get {return EmbeddedStringReader.ReadString(364265); }}
    /// <summary>
    /// Each grouping prompt is its own property. Its long name plays no part in the lookup, since
    /// only the integer is passed to the reader.
    /// </summary>
    public string  fenladex_ug_drag_a_card_label_here_to_group_by_that_column { get {return EmbeddedStringReader.ReadString(364334); }}
    public string  fenladex_ug_drag_a_column_header_here_to_group_by_that_column { get {return EmbeddedStringReader.ReadString(364457); }}
    public string  fenladex_ug_drag_a_column_header_or_card_label_here_to_group_by_that_column { get {return EmbeddedStringReader.ReadString(364587); }}
    public string  fenladex_ug_drag_a_column_here_to_group_by_that_column { get {return EmbeddedStringReader.ReadString(364745); }}
    /// <summary>
    /// The column, filter, measure and row drop area keys share only their name prefix; no code
    /// here links them.
    /// </summary>
    public string  fenladex_ug_dropareatext_column { get {return EmbeddedStringReader.ReadString(364860); }}
    public string  fenladex_ug_dropareatext_filter { get {return EmbeddedStringReader.ReadString(364929); }}
    public string  fenladex_ug_dropareatext_measure { get {return EmbeddedStringReader.ReadString(364998); }}
    public string  fenladex_ug_dropareatext_row { get {return EmbeddedStringReader.ReadString(365069); }}
    /// <summary>
    /// The standard time keys return text chosen by the fixed argument alone; the getters do no
    /// time zone lookup or conversion.
    /// </summary>
    public string  fenladex_ug_e__africa_standard_time { get {return EmbeddedStringReader.ReadString(365132); }}
    public string  fenladex_ug_earlier_this_month { get {return EmbeddedStringReader.ReadString(365209); }}
    public string  fenladex_ug_eastern_standard_time { get {return EmbeddedStringReader.ReadString(365276); }}
    public string  fenladex_ug_e__australia_standard_time { get {return EmbeddedStringReader.ReadString(365349); }}
    /// <summary>
    /// This is the shortest name here, and its getter has the same form as the longest ones, so
    /// name length has no bearing on how the text is found.
    /// </summary>
    public string  fenladex_ug_edit { get {return EmbeddedStringReader.ReadString(365432); }}
    public string  fenladex_ug_e__europe_standard_time { get {return EmbeddedStringReader.ReadString(365471); }}
    public string  fenladex_ug_egypt_standard_time { get {return EmbeddedStringReader.ReadString(365548); }}
    public string  fenladex_ug_ekaterinburg_standard_time { get {return EmbeddedStringReader.ReadString(365617); }}
    /// <summary>
    /// The column_0 ending belongs to the name only. This getter takes no column and fills nothing
    /// in, so it returns the stored text as it is.
    /// </summary>
    public string  fenladex_ug_empty_cell_value_not_allowed_in_column_0 { get {return EmbeddedStringReader.ReadString(365700); }}
    public string  fenladex_ug_empty_text { get {return EmbeddedStringReader.ReadString(365811); }}
    public string  fenladex_ug_enables_row_layout_functionality { get {return EmbeddedStringReader.ReadString(365862); }}
    public string  fenladex_ug_enables_row_layout_functionality_in_the_band { get {return EmbeddedStringReader.ReadString(365957); }}
    public string  fenladex_ug_enables_the_fixed_headers_functionality { get {return EmbeddedStringReader.ReadString(366076); }}
    /// <summary>
    /// Like its neighbours, this getter ignores any state and returns the same reader result for
    /// 366185 on every call.
    /// </summary>
    public string  fenladex_ug_enddateoutofview { get {return EmbeddedStringReader.ReadString(366185); }}
    public string  fenladex_ug_ends_with { get {return EmbeddedStringReader.ReadString(366248); }}
    /// <summary>
    /// The last key reads 366297, the highest argument in the class, and the strictly rising order
    /// holds through to this line.
    /// </summary>
    public string  fenladex_ug_enter_filter_criteria_for { get {return EmbeddedStringReader.ReadString(366297); }}
  }
}
